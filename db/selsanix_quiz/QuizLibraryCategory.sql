CREATE TABLE IF NOT EXISTS QuizLibCategory (
    id INT AUTO_INCREMENT PRIMARY KEY,
    libSubjectName VARCHAR(200) NOT NULL,
    libSubjectDescription VARCHAR(1000) NULL,
    iconPath VARCHAR(500) NULL
);

CREATE TABLE IF NOT EXISTS QuizLibCategoryDetail (
    id INT AUTO_INCREMENT PRIMARY KEY,
    title VARCHAR(200) NOT NULL,
    description TEXT NULL,
    imagePath VARCHAR(500) NULL,
    libCategoryId INT NOT NULL,
    isActive INT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS QuizLibDocument (
    id INT AUTO_INCREMENT PRIMARY KEY,
    title VARCHAR(200) NOT NULL,
    description TEXT NULL,
    documentUrl VARCHAR(500) NULL,
    libCategoryDetailId INT NOT NULL,
    downloadStatus INT NOT NULL DEFAULT 0,
    isActive INT NOT NULL DEFAULT 1
);

DELIMITER //

CREATE OR REPLACE PROCEDURE udspQuizLibCategorySelect()
BEGIN
    SELECT id, libSubjectName, libSubjectDescription, iconPath
    FROM QuizLibCategory
    ORDER BY id;
END //

CREATE OR REPLACE PROCEDURE udspQuizLibCategoryInsert(IN p_libSubjectName VARCHAR(200),
    IN p_libSubjectDescription VARCHAR(1000), IN p_iconPath VARCHAR(500))
BEGIN
    INSERT INTO QuizLibCategory (libSubjectName, libSubjectDescription, iconPath)
    VALUES (p_libSubjectName, p_libSubjectDescription, p_iconPath);
END //

CREATE OR REPLACE PROCEDURE udspQuizLibCategoryDetails(IN p_categoryId INT)
BEGIN
    SELECT id, title, description, imagePath, libCategoryId, isActive
    FROM QuizLibCategoryDetail
    WHERE libCategoryId = p_categoryId
    ORDER BY id;
END //

CREATE OR REPLACE PROCEDURE udspQuizLibCategoryDetailInsert(IN p_title VARCHAR(200), IN p_description TEXT,
    IN p_imagePath VARCHAR(500), IN p_libCategoryId INT)
BEGIN
    INSERT INTO QuizLibCategoryDetail (title, description, imagePath, libCategoryId)
    VALUES (p_title, p_description, p_imagePath, p_libCategoryId);
END //

CREATE OR REPLACE PROCEDURE udspQuizLibDocumentInsert(IN p_title VARCHAR(200), IN p_description TEXT,
    IN p_documentUrl VARCHAR(500), IN p_libCategoryDetailId INT)
BEGIN
    INSERT INTO QuizLibDocument (title, description, documentUrl, libCategoryDetailId)
    VALUES (p_title, p_description, p_documentUrl, p_libCategoryDetailId);
END //

CREATE OR REPLACE PROCEDURE udspQuizLibDocumentDetailInsert(IN p_title VARCHAR(200), IN p_description TEXT,
    IN p_documentUrl VARCHAR(500), IN p_categoryDetailId INT)
BEGIN
    INSERT INTO QuizLibDocument (title, description, documentUrl, libCategoryDetailId)
    VALUES (p_title, p_description, p_documentUrl, p_categoryDetailId);
END //

CREATE OR REPLACE PROCEDURE udspQuizLibDocumentList(IN p_id INT)
BEGIN
    SELECT id, title, description, documentUrl, libCategoryDetailId, downloadStatus, isActive
    FROM QuizLibDocument
    WHERE libCategoryDetailId = p_id
    ORDER BY id;
END //

DELIMITER ;
