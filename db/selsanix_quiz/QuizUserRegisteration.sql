CREATE TABLE IF NOT EXISTS QuizUser (
    id INT AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(200) NULL,
    mobileno VARCHAR(20) NULL,
    emailid VARCHAR(200) NULL,
    Password VARCHAR(200) NULL,
    token VARCHAR(1000) NULL,
    devicetype VARCHAR(50) NULL,
    ProfilePic VARCHAR(500) NULL,
    state VARCHAR(100) NULL,
    isActive INT NOT NULL DEFAULT 1,
    isAdmin INT NOT NULL DEFAULT 0
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspQuizUserInsert(IN p_UserName VARCHAR(200), IN p_mobileno VARCHAR(20),
    IN p_EmailId VARCHAR(200), IN p_PasswordHash VARCHAR(200), IN p_token VARCHAR(1000), IN p_devicetype VARCHAR(50),
    IN p_profilePic VARCHAR(500), IN p_state VARCHAR(100))
BEGIN
    INSERT INTO QuizUser (username, mobileno, emailid, Password, token, devicetype, ProfilePic, state)
    VALUES (p_UserName, p_mobileno, p_EmailId, p_PasswordHash, p_token, p_devicetype, p_profilePic, p_state);
END //

DELIMITER ;
